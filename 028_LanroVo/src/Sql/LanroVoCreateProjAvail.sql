CREATE PROCEDURE LanroVoCreateProjAvail
    @LastCode nvarchar(8),
    @WhsList nvarchar(4000),
    @PlanByWhs nvarchar(1)
AS
-- Projected availability of each planned item in each listed warehouse, one warehouse at a time
-- with @PlanByWhs Y: line 0 is the stock on hand, then every demand as a negative and every
-- supply as a positive quantity by date, demands first on the same day, each with the stock
-- projected after it and Shortage where that falls below zero.
INSERT INTO [@LBSIMATLPA] (Code, Name, U_ItemCode, U_WhsCode, U_LineNum, U_DueDate, U_PType, U_DocNum,
    U_DocEntry, U_DocLn, U_Quantity, U_ProjOnHand, U_Message, U_DemParItem, U_DemParType,
    U_DemParDocNum, U_DemParDocEntry)
SELECT printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY A.ItemCode, A.WhsCode, A.LineNum)),
    printf('%08d', CAST(@LastCode AS INTEGER) + ROW_NUMBER() OVER (ORDER BY A.ItemCode, A.WhsCode, A.LineNum)),
    A.ItemCode, A.WhsCode, A.LineNum, A.DueDate, A.PType, A.DocNum, A.DocEntry, A.DocLn, A.Quantity,
    A.ProjOnHand, (CASE WHEN A.ProjOnHand < 0 THEN 'Shortage' ELSE '' END),
    A.DemParItem, A.DemParType, A.DemParDocNum, A.DemParDocEntry
FROM (SELECT M.*, SUM(M.Quantity) OVER (PARTITION BY M.ItemCode, M.WhsCode ORDER BY M.LineNum ROWS UNBOUNDED PRECEDING) AS ProjOnHand
      FROM (SELECT E.*, (CASE WHEN E.PType = 'OH' THEN 0 ELSE ROW_NUMBER() OVER (PARTITION BY E.ItemCode, E.WhsCode
                  ORDER BY (CASE WHEN E.PType = 'OH' THEN 0 ELSE 1 END), E.DueDate, E.Sort, E.DocNum, E.DocLn) - 1 END) AS LineNum
            FROM (SELECT W.ItemCode, W.WhsCode, NULL AS DueDate, 'OH' AS PType, 0 AS DocNum, 0 AS DocEntry, 0 AS DocLn,
                         W.OnHand AS Quantity, 0 AS Sort, NULL AS DemParItem, NULL AS DemParType, 0 AS DemParDocNum, 0 AS DemParDocEntry
                  FROM OITW W
                  WHERE EXISTS (SELECT 1 FROM [@LBSIPEGD] D WHERE D.U_ItemCode = W.ItemCode AND D.U_DemWhsCode = W.WhsCode)
                     OR EXISTS (SELECT 1 FROM [@LBSIPEGS] S WHERE S.U_ItemCode = W.ItemCode AND S.U_SupWhsCode = W.WhsCode)
                  UNION ALL
                  SELECT D.U_ItemCode, D.U_DemWhsCode, date(D.U_DemDate), D.U_DemType, D.U_DemDocNum, D.U_DemDocEntry, D.U_DemLineNum,
                         0 - D.U_DemQtyReq, 1, D.U_DemParItem, D.U_DemParType, D.U_DemParDocNum, D.U_DemParDocEntry
                  FROM [@LBSIPEGD] D
                  WHERE D.U_DemQtyReq > 0
                  UNION ALL
                  SELECT S.U_ItemCode, S.U_SupWhsCode, date(S.U_SupDue), S.U_SupType, S.U_SupDocNum, S.U_SupDocEntry, S.U_SupLineNum,
                         S.U_SupQtyDue, 2, S.U_SupParItem, S.U_SupParType, S.U_SupParDocNum, S.U_SupParDocEntry
                  FROM [@LBSIPEGS] S
                  WHERE S.U_SupType <> 'OH' AND S.U_SupQtyDue > 0) E
            WHERE instr('|' || @WhsList || '|', '|' || E.WhsCode || '|') > 0) M) A;
